<?xml version="1.0" encoding="UTF-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="xml" indent="yes"/>
  <xsl:template match="/topics">
    <map>
      <xsl:for-each select="topic">
        <xsl:sort select="@id"/>
        <topicref href="{@id}.dita" navtitle="{@title}"/>
      </xsl:for-each>
    </map>
  </xsl:template>
</xsl:stylesheet>
